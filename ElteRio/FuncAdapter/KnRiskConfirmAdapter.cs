/*
 * Connects the stop-loss confirmation view with its callers. SendMessage raises the show or style
 * events, and a shared AutoResetEvent lets another thread wait for the confirmation result. A
 * caller gets the event through GetAssignData with GETAUTORESULT. SetAutoSet and SetAutoReset are
 * the only members here that change the event's state.
 */
using DorriVik.BravaTor;
using System.Threading;
using System.Windows.Forms;

namespace ElteRio.FuncAdapter
{
    public class KnRiskConfirmAdapter : KnIAdapter
    {
        /// <summary>
        /// Starts non-signaled, so a thread waiting on it blocks until SetAutoSet runs. Because it
        /// resets automatically, each Set lets exactly one wait through.
        /// </summary>
        private AutoResetEvent autoReset = new AutoResetEvent(false);

        #region 对外接口

        public KnAdapter GetAdapterType()
        {
            return KnAdapter.ADAPTERSTOPLOSSCONFIRM;
        }

        public event ShowStopLossConfirm EventShowStopLossConfirm;
        /// <summary>
        /// 设置风控模块样式
        /// </summary>
        public event SetStyle OnSetStyle;

        public delegate void ShowStopLossConfirm();

        /// <summary>
        /// 设置风控模块样式委托
        /// </summary>
        /// <param name="style">样式</param>
        /// <param name="owenFom">拥有者Form</param>
        public delegate void SetStyle(KnRiskConfirmStyle style, Form owenFom);

        public object GetAssignData(KnOperMessage message, params object[] sendParams)
        {
            if (KnOperMessage.GETAUTORESULT == message)
            {
                // Returns the same instance every time, so all callers wait on one shared event.
                return autoReset;
            }
            else
            {
                return null;
            }
        }
    
        public void SetAutoReset()
        {

                // Clears a signal that no waiter has consumed yet, so the next wait blocks again.
                autoReset.Reset();
        }

        public void SetAutoSet()
        {

                // If no thread is waiting, the event stays signaled until the next wait consumes
                // it.
                autoReset.Set();

        }

        public void SendMessage(KnOperMessage message, params object[] sendParams)
        {
            switch (message)
            {
                case KnOperMessage.STOPLOSSCONFIRM:
                    if (EventShowStopLossConfirm == null)
                    {
                        return;
                    }

                    EventShowStopLossConfirm();
                    break;
                case KnOperMessage.SETRISKSETSTYLE:
                
                    if (null!=OnSetStyle)
                    {
                        // SETRISKSETSTYLE expects a KnRiskConfirmStyle at index 0 and the owner
                        // Form at index 1, both cast directly.
                        OnSetStyle((KnRiskConfirmStyle)sendParams[0], (Form)sendParams[1]);
                    }
                    break;
            }
        }

        #endregion

        public void Start()
        {

        }

        public void Dispose()
        {

        }

    }
}
