/*
 * Turns OPENFORM and SETSTYLE messages into events for a product-parameter view. The adapter holds
 * no data, so GetAssignData returns null for every message, and Start and Dispose do nothing.
 */
using System.Linq;
using DorriVik;
using DorriVik.BravaTor;

namespace ElteRio.ConfigAdapter {

    public class KnProductParamAdapter : KnIAdapter {

        public delegate void ReceiveOpenForm();

        public delegate void ReceiveStyle(KnProductParamsStyle style);

        public event ReceiveOpenForm OnReceiveOpenForm;

        public event ReceiveStyle OnReceiveStyle;

        public KnAdapter GetAdapterType() {
            return KnAdapter.ADAPTERPRODUCTPARAM;
        }

        public object GetAssignData(KnOperMessage message, params object[] sendParams) {

            return null;
        }

        public void SendMessage(KnOperMessage message, params object[] sendParams) {

            switch (message) {
                case KnOperMessage.OPENFORM:
                    // If no handler is attached, the message is dropped without any log.
                    if (OnReceiveOpenForm != null) {
                        OnReceiveOpenForm();
                    }

                    break;

                case KnOperMessage.SETSTYLE:
                    // SETSTYLE needs a KnProductParamsStyle as the first parameter. An empty
                    // array, a null first item or a different type is logged as an error with the
                    // whole array, and no event is raised.
                    if (sendParams.Count() == 0 || !(sendParams[0] is KnProductParamsStyle)) {
                        IxveZa.IxveZa.Write(IxveZa.IxveZaEnum.ERROR, "[KnProductParamAdapter] 设置品种参数样式异常 :{0}", sendParams);
                    } else {
                        if (OnReceiveStyle != null) {
                            OnReceiveStyle((KnProductParamsStyle)sendParams[0]);
                        }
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
