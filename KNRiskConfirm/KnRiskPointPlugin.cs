/*
 * Registers a risk-point adapter with KnAdapters and handles its two events: one stores the latest
 * style, the other opens a modal KnRiskControlSet dialog built with the stored style. Until a
 * style event arrives, the default style created with the field is used.
 */
using System.Windows.Forms;
using DorriVik.BravaTor;
using ElteRio;
using ElteRio.ConfigAdapter;
using KNPlugin;

namespace KNRiskConfirm
{
    public class KnRiskPointPlugin : KnIPlugin
    {
        private KnRiskPointSetAdapter adapter = new KnRiskPointSetAdapter();
        private KnRiskPointStyle style = new KnRiskPointStyle();

        public void Initialize()
        {
            KnAdapters.RegisterAdapter(adapter);

            adapter.EventSetstyle += adapter_EventSetstyle;
            // Both handlers are attached only in Initialize, so without it no dialog opens.
            adapter.EventReceivePointSet += adapter_EventReceivePointSet;
        }

        public void SetParam(params object[] param)
        {
        }

        public void UnInitialize()
        {
            adapter.Dispose();
        }

        public string GetPluginID()
        {
            return "KnRiskPointSet";
        }

        public object GetControl()
        {
            return null;
        }
        public KnPluginType GetPluginType()
        {
            return KnPluginType.KnMainModule;
        }

        void adapter_EventReceivePointSet()
        {
            KnRiskControlSet frm = new KnRiskControlSet(style);
            // ShowDialog blocks the event handler until the user closes the dialog.
            frm.ShowDialog();
        }

        void adapter_EventSetstyle(KnRiskPointStyle style)
        {
            this.style = style;
        }
    }
}
