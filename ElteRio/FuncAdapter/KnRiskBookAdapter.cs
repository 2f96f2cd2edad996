/*
 * Drives the risk disclosure window and lets another thread wait for it. SendMessage opens or
 * restyles the window, and GetAssignData with GETAUTORESULT hands out the shared AutoResetEvent. A
 * caller can clear the event with SetAutoReset, show the window, and block on the event until the
 * window's side calls SetAutoSet.
 */
using System.Threading;
using DorriVik.BravaTor;
using System.Windows.Forms;

namespace ElteRio.FuncAdapter
{
    /// <summary>
    /// 风险提示书窗口接口
    /// </summary>
    public class KnRiskBookAdapter : KnIAdapter
    {
        /// <summary>
        /// Starts non-signaled; as an AutoResetEvent, each Set releases a single waiter and then
        /// returns to non-signaled by itself.
        /// </summary>
        AutoResetEvent autoReset = new AutoResetEvent(false);
        /// <summary>
        /// 得到接口所属的类型
        /// </summary>
        /// <returns></returns>
        public KnAdapter GetAdapterType()
        {
            // The fixed type tag for this adapter.
            return KnAdapter.ADAPTERRISKBOOK;
        }

        /// <summary>
        /// 显示风险提示书窗口委托
        /// </summary>
        public delegate void ShowRiskBook();

        /// <summary>
        /// 显示风险提示书窗口事件
        /// </summary>
        public event ShowRiskBook EventShowRiskBook;

        /// <summary>
        /// 设置风险提示书窗体样式委托
        /// </summary>
        /// <param name="style"></param>
        public delegate void SetStyle(KnRiskBookStyle style, Form ownerForm);

        /// <summary>
        /// 设置风险提示书窗体样式
        /// </summary>
        public event SetStyle OnSetStyle;

        /// <summary>
        /// 获取相应接口的返回数据
        /// </summary>
        /// <returns></returns>
        public object GetAssignData(KnOperMessage message, params object[] sendParams)
        {
            // The event object itself is returned, not a snapshot of its state, so a caller
            // waiting on it sees later SetAutoSet calls.
            if (KnOperMessage.GETAUTORESULT == message)
            {
                return autoReset;
            }
            return null;
        }

        /// <summary>
        /// 设置自动事件为无信号
        /// </summary>
        public void SetAutoReset()
        {
            // Clears any signal that no waiter has consumed yet, so a later wait blocks until the
            // next SetAutoSet.
            autoReset.Reset();
        }

        /// <summary>
        /// 设置自动事件为有信号，释放一个等待线程
        /// </summary>
        public void SetAutoSet()
        {
            // If no thread is waiting, the signal stays set until the first wait consumes it.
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
                case KnOperMessage.SHOWRISKBOOK:
                    if (EventShowRiskBook == null)
                        break;
                    EventShowRiskBook();
                    break;
                case KnOperMessage.SETRISKBOOKSTYLE:
                    if (OnSetStyle != null)
                    {
                        // Expects the style at index 0 and the owner Form at index 1.
                        OnSetStyle((KnRiskBookStyle)sendParams[0], (Form)sendParams[1]);
                    }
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
