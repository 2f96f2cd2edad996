/*
 * Shows the about dialog on request. Initialize registers the adapter and hooks its events, and
 * style updates are only stored. Each show builds a new form, styles it, runs it modally and
 * disposes it.
 */
using System.Windows.Forms;
using DorriVik.BravaTor;
using ElteRio;
using ElteRio.FuncAdapter;
using KNPlugin;

namespace KNAbout
{
    /// <summary>
    /// 关于插件: on SHOWABOUT (sent by the menu) it shows the program's name and the version
    /// read from Config/AppConfig.xml.
    /// </summary>
    public class KnAboutPlugin : KnIPlugin
    {
        private KnAboutAdapter adapter = new KnAboutAdapter();

        private KnAboutStyle style = new KnAboutStyle();

        public void Initialize()
        {
            KnAdapters.RegisterAdapter(adapter);
            adapter.OnShowAbout += adapter_OnShowAbout;
            adapter.OnSetStyle += adapter_OnSetStyle;
            adapter.Start();
        }

        /// <summary>
        /// The stored style takes effect from the next dialog that opens; a dialog already open
        /// keeps its look.
        /// </summary>
        private void adapter_OnSetStyle(KnAboutStyle style)
        {
            this.style = style;
        }

        private void adapter_OnShowAbout()
        {
            // A null or empty configured name falls back to the assembly's product name, and the
            // version on the next line falls back the same way.
            string softName = string.IsNullOrEmpty(KnDataCenter.AppConfig.SoftName) ? Application.ProductName : KnDataCenter.AppConfig.SoftName;
            string version = string.IsNullOrEmpty(KnDataCenter.AppConfig.Version) ? Application.ProductVersion : KnDataCenter.AppConfig.Version;
            using (KnAboutForm aboutForm = new KnAboutForm(softName, version))
            {
                aboutForm.SetStyle(style);
                aboutForm.ShowDialog();
            }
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
            return "About";
        }

        /// <summary>
        /// There is no visual control, so the plug-in object itself is returned.
        /// </summary>
        public object GetControl()
        {
            return this;
        }

        public KnPluginType GetPluginType()
        {
            return KnPluginType.FUNCTION;
        }
    }
}
