/*
 * Turns trade and market connect and disconnect events from KnReceiveData into one
 * OnShowDisconnect event carrying a KnDisconnectEnum value, so a single handler can show or clear
 * the notice. Start subscribes four handlers, and Dispose removes the same stored instances. The
 * only message handled is SETDISCONNECTSTYLE, which forwards a style and its owning form. Queries
 * return null.
 */
using System.Linq;
using System.Windows.Forms;
using ElteRio.TradeApi;

namespace ElteRio.FuncAdapter
{
    public class KnDisconnectAdapter : KnIAdapter
    {
        public KnAdapter GetAdapterType()
        {
            return KnAdapter.ADAPTERDISCONNECT;
        }

        public delegate void ShowDisconnect(DorriVik.BravaTor.KnDisconnectEnum disConnect);
        public event ShowDisconnect OnShowDisconnect;

        public delegate void SetStyle(DorriVik.BravaTor.KnDisconnectStyle style,Form from);
        public event SetStyle OnSetStyle;

        public object GetAssignData(KnOperMessage message, params object[] sendParams)
        {
            return null;
        }

        public void SendMessage(KnOperMessage message, params object[] sendParams)
        {
            // Expects the KnDisconnectStyle in slot 0 and the owning Form in slot 1. Fewer
            // parameters or other types throw before the event fires.
            if(message==KnOperMessage.SETDISCONNECTSTYLE)
                if(OnSetStyle!=null)
                    OnSetStyle((DorriVik.BravaTor.KnDisconnectStyle)sendParams[0],(Form)sendParams[1]);            
        }

        /// <summary>
        /// Stored so Dispose unsubscribes exactly the delegates that Start added.
        /// </summary>
        KnReceiveData.ReceiveTradeDisConnected onReceiveTradeDisConnected = null;
        KnReceiveData.ReceiveTradeConnected onReceiveTradeConnected = null;
        KnReceiveData.ReceiveMarketDisconnected onReceiveMarketDisconnected = null;
        KnReceiveData.ReceiveMarketConnected onReceiveMarketConnected = null;
        public void Start()
        {
            onReceiveTradeDisConnected = new KnReceiveData.ReceiveTradeDisConnected(KnReceiveData_OnReceiveTradeDisConnected);
            onReceiveTradeConnected = new KnReceiveData.ReceiveTradeConnected(KnReceiveData_OnReceiveTradeConnected);
            onReceiveMarketDisconnected = new KnReceiveData.ReceiveMarketDisconnected(KnReceiveData_OnReceiveMarketDisconnected);
            onReceiveMarketConnected = new KnReceiveData.ReceiveMarketConnected(KnReceiveData_OnReceiveMarketConnected);
            KnReceiveData.OnReceiveTradeDisConnected += onReceiveTradeDisConnected;
            KnReceiveData.OnReceiveTradeConnected += onReceiveTradeConnected;
            KnReceiveData.OnReceiveMarketDisconnected += onReceiveMarketDisconnected;
            KnReceiveData.OnReceiveMarketConnected += onReceiveMarketConnected;
        }

        /// <summary>
        /// Each handler maps one source event to its enum value. For example, a market reconnect
        /// raises OnShowDisconnect(MARKETCONNECT). Nothing happens when no subscriber is attached.
        /// </summary>
        void KnReceiveData_OnReceiveMarketConnected()
        {
            if (OnShowDisconnect != null)
                OnShowDisconnect(DorriVik.BravaTor.KnDisconnectEnum.MARKETCONNECT);
        }

        void KnReceiveData_OnReceiveMarketDisconnected()
        {
            if (OnShowDisconnect != null)
                OnShowDisconnect(DorriVik.BravaTor.KnDisconnectEnum.MARKETDISCONNECT);
        }

        void KnReceiveData_OnReceiveTradeConnected()
        {
            if (OnShowDisconnect != null)
                OnShowDisconnect(DorriVik.BravaTor.KnDisconnectEnum.TRADECONNECT);
        }

        void KnReceiveData_OnReceiveTradeDisConnected()
        {
            if (OnShowDisconnect != null)
                 OnShowDisconnect(DorriVik.BravaTor.KnDisconnectEnum.TRADEDISCONNECT);
        }

        public void Dispose()
        {
            KnReceiveData.OnReceiveTradeDisConnected -= onReceiveTradeDisConnected;
            KnReceiveData.OnReceiveTradeConnected -= onReceiveTradeConnected;
            KnReceiveData.OnReceiveMarketDisconnected -= onReceiveMarketDisconnected;
            KnReceiveData.OnReceiveMarketConnected -= onReceiveMarketConnected;
        }
    }
}
