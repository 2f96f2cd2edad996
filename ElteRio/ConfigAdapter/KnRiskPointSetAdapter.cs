/*
 * Routes STOPLOSSPOINNTSET to a show event and RISKPOINTSTYLE to a style event for a risk-point
 * view. Nothing is stored, so GetAssignData returns null and Start and Dispose are empty.
 */
using DorriVik;
using DorriVik.BravaTor;

namespace ElteRio.ConfigAdapter {

    public class KnRiskPointSetAdapter : KnIAdapter {

        public delegate void ReceivePointSet();

        public delegate void SetStyle(KnRiskPointStyle style);

        public event ReceivePointSet EventReceivePointSet;

        public event SetStyle EventSetstyle;

        public KnAdapter GetAdapterType() {
            return KnAdapter.ADAPTERPOINTSET;
        }

        public object GetAssignData(KnOperMessage message, params object[] sendParams) {

            return null;
        }

        public void SendMessage(KnOperMessage message, params object[] sendParams) {

            switch (message) {
                case KnOperMessage.STOPLOSSPOINNTSET:
                    if (EventReceivePointSet != null) {
                        EventReceivePointSet();
                    }

                    break;
                case KnOperMessage.RISKPOINTSTYLE:

                    if (EventSetstyle != null) {
                        // The first parameter is cast without a length or type check. When a
                        // handler is attached, an empty array or a different type throws.
                        EventSetstyle((KnRiskPointStyle)sendParams[0]);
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
