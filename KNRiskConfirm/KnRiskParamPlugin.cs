/*
 * Hosts the stop-loss parameter dialog as a plugin. Initialize registers an adapter and subscribes
 * to two of its events: the style event stores the latest style, and the set-parameters event
 * builds a dialog with that style and shows it modally. UnInitialize disposes the adapter.
 */
using KNPlugin;
using System.Windows.Forms;

/*
 * 风控股票止损
 * 风控止损参数设置界面，接收来自数据适配器设置事件。
 * 
 */

namespace KNRiskConfirm
{
    using KNRiskConfirm;
    using ElteRio.ConfigAdapter;
    using ElteRio;
    using DorriVik.BravaTor;

    public class KnRiskParamPlugin : KnIPlugin
    {
        KnRiskParamAdapter adapter = new KnRiskParamAdapter();

        private KnRiskControlParam paramForm;
        /// <summary>
        /// Starts with a default instance, so the dialog gets a style even if no style event has
        /// arrived yet.
        /// </summary>
        private KnRiskParamStyle style = new KnRiskParamStyle();

        /// <summary>
        /// 插件初始化
        /// </summary>
        public void Initialize()
        {
            KnAdapters.RegisterAdapter(adapter);
            adapter.EventReceiveStopLossParamSet += new KnRiskParamAdapter.ReceiveStopLossParamSet(adapter_EventReceiveStopLossParamSet);
            adapter.EventSetFromStyle += new KnRiskParamAdapter.SetFromStyle(adapter_EventSetFromStyle);
        }

        private void adapter_EventSetFromStyle(KnRiskParamStyle style)
        {
            this.style = style;
        }

        /// <summary>
        /// 数据适配器事件：设置止损参数
        /// </summary>
        private void adapter_EventReceiveStopLossParamSet()
        {
            
            // Each set-parameters event builds a new form, and ShowDialog blocks until the user
            // closes it.
            paramForm = new KnRiskControlParam();
            paramForm.SetFromStyle(style);
            paramForm.ShowDialog();

        }

        #region 插件方法实现

        public void SetParam(params object[] param)
        {

        }

        public void UnInitialize()
        {
            adapter.Dispose();
        }

        public string GetPluginID()
        {
            return "KnRiskParamSet";
        }

        public object GetControl()
        {
            // Returns the plugin object itself, not a Windows Forms control.
            return this;
        }

        public KnPluginType GetPluginType()
        {
            return KnPluginType.RiskControl;
        }

        #endregion
    }
}
