/*
 * Routes draw-line order messages to the draw-line view through three events: show, close and set
 * style. Each event is raised only when a handler is attached. No state is kept, so Start has
 * nothing to replay, and GetAssignData always returns null.
 */
using DorriVik.BravaTor;
using System.Windows.Forms;

namespace ElteRio.FuncAdapter
{
    public class KnDrawLineOrderAdapter : KnIAdapter
    {
        #region 对外

        public KnAdapter GetAdapterType()
        {
            return KnAdapter.ADAPTERDRAWLINE;
        }
        public event Show EventShow;

        public delegate void Show();

        public event Close EventClose;

        public delegate void Close();

        /// <summary>
        /// 设置画线下单器样式
        /// </summary>
        public event SetStyle EventSetStyle;

        public delegate void SetStyle(KnDrawLineStyle style, Form form);

        public object GetAssignData(KnOperMessage message, params object[] sendParams)
        {
            return null;
        }

        public void SendMessage(KnOperMessage message, params object[] sendParams)
        {
            // Messages other than the three below fall through the switch and are ignored.
            switch (message)
            {
                case KnOperMessage.SHOWDRAWLINE:
                    if (EventShow != null)
                    {
                        this.EventShow();
                    }
                    break;
                case KnOperMessage.CLOSEDRAWLINE:
                    if (EventClose != null)
                    {
                        this.EventClose();
                    }
                    break;
                case KnOperMessage.DRAWLINESTYLE:
                    if (EventSetStyle != null)
                    {
                        // DRAWLINESTYLE expects a KnDrawLineStyle at index 0 and the owning Form
                        // at index 1. Both are cast directly, so they must already have those
                        // types.
                        this.EventSetStyle((KnDrawLineStyle)sendParams[0], (Form)sendParams[1]);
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
