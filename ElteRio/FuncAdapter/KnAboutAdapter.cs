/*
 * Connects the about box to adapter messages: SendMessage turns SHOWABOUT into the OnShowAbout
 * event and ABOUTSTYLE into OnSetStyle. Queries return null, and Start and Dispose do nothing.
 */
using ElteRio.TradeApi;

namespace ElteRio.FuncAdapter
{
    public class KnAboutAdapter : KnIAdapter
    {
        #region KnIAdapter 成员

        public KnAdapter GetAdapterType()
        {
            return KnAdapter.ADAPTERABOUT;
        }

        public event SetStyle OnSetStyle;
        public event ShowAbout OnShowAbout;

        public delegate void SetStyle(DorriVik.BravaTor.KnAboutStyle style);
        public delegate void ShowAbout();

        public object GetAssignData(KnOperMessage message, params object[] sendParams)
        {
            return null;
        }

        public void SendMessage(KnOperMessage message, params object[] sendParams)
        {
            switch (message)
            {
                case KnOperMessage.SHOWABOUT:
                    if (OnShowAbout != null)
                        OnShowAbout();
                    break;

                case KnOperMessage.ABOUTSTYLE:
                    if(OnSetStyle!=null)
                        OnSetStyle((DorriVik.BravaTor.KnAboutStyle)sendParams[0]);
                    break;
            }
        }

        public void Start()
        {
        }

        public void Dispose()
        {
        }

        #endregion
    }
}
