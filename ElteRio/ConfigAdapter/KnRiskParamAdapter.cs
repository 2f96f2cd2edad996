/*
 * Routes STOPLOSSPARAMSET to a show event and SETRISKSETSTYLE to a style event for a stop-loss
 * parameter view. The adapter has no state, so GetAssignData returns null and Start and Dispose do
 * nothing.
 */
using DorriVik;
using DorriVik.BravaTor;

namespace ElteRio.ConfigAdapter {

    public class KnRiskParamAdapter : KnIAdapter {

        public delegate void ReceiveStopLossParamSet();

        public delegate void SetFromStyle(KnRiskParamStyle style);

        public event ReceiveStopLossParamSet EventReceiveStopLossParamSet;

        public event SetFromStyle EventSetFromStyle;

        public KnAdapter GetAdapterType() {
            return KnAdapter.ADAPTERSTOPLOSS;
        }

        public object GetAssignData(KnOperMessage message, params object[] sendParams) {

            return null;
        }

        public void SendMessage(KnOperMessage message, params object[] sendParams) {

            switch (message) {
                case KnOperMessage.STOPLOSSPARAMSET:

                    if (EventReceiveStopLossParamSet != null) {

                        EventReceiveStopLossParamSet();
                    }

                    break;
                case KnOperMessage.SETRISKSETSTYLE:

                    if (EventSetFromStyle != null) {

                        // The cast runs only when a handler is attached. An empty array then
                        // throws IndexOutOfRangeException, and any other type throws
                        // InvalidCastException.
                        EventSetFromStyle((KnRiskParamStyle)sendParams[0]);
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
