/*
 * Routes SHOWSYSTEMPARAMS to an event that opens the system-parameter view, and passes a style
 * through on SETSYSTEMPARAMSSTYLE. It stores no data, so GetAssignData returns null and Start and
 * Dispose do nothing.
 */
using System.Linq;
using DorriVik;
using DorriVik.BravaTor;

namespace ElteRio.ConfigAdapter {

    public class KnSystemParamsAdapter : KnIAdapter {

        /// <summary>
        /// Fixed at ADAPTERSYSTEMPARAMS and returned by GetAdapterType.
        /// </summary>
        KnAdapter adapterType = KnAdapter.ADAPTERSYSTEMPARAMS;

        public delegate void SetSystemParamsStyle(KnSetSystemParamsStyle style);

        public delegate void ShowSystemParams();

        public event SetSystemParamsStyle OnSetSystemParamsStyle;

        public event ShowSystemParams OnShowSystemParams;

        public KnAdapter GetAdapterType() {
            return adapterType;
        }

        public object GetAssignData(KnOperMessage message, params object[] sendParams) {

            return null;
        }

        public void SendMessage(KnOperMessage message, params object[] sendParams) {

            switch (message) {

                case KnOperMessage.SHOWSYSTEMPARAMS:

                    if (OnShowSystemParams != null) {

                        OnShowSystemParams();
                    }

                    break;

                case KnOperMessage.SETSYSTEMPARAMSSTYLE:
                    // An empty parameter array is logged as an error, and no event is raised.
                    if (sendParams.Count() == 0) {
                        IxveZa.IxveZa.Write(IxveZa.IxveZaEnum.ERROR, "[KnSystemParamsAdapter] 设置下单参数界面样式出错 :{0}", sendParams);
                        break;
                    }
                    // The cast runs before the handler check. A first item of another type throws
                    // InvalidCastException even when no one is subscribed, and a null item passes
                    // through as null.
                    KnSetSystemParamsStyle systemParamsStyle = (KnSetSystemParamsStyle)sendParams[0];

                    if (OnSetSystemParamsStyle != null) {

                        OnSetSystemParamsStyle(systemParamsStyle);
                    }

                    break;
            }
        }

        public void Start() {
        }

        public void Dispose() {
        }
    }
}
