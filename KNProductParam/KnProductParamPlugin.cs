/*
 * Connects a product-parameter adapter to a product dialog. Initialize registers the adapter and
 * subscribes to its open-form and style events. A received style is stored, then applied to each
 * new KnProduct dialog when one is opened. UnInitialize disposes the adapter.
 */
using ElteRio.ConfigAdapter;
using DorriVik.BravaTor;
using KNPlugin;

namespace KNProductParam
{
    /// <summary>
    /// 产品参数
    /// </summary>
    public class KnProductParamPlugin : KnIPlugin
    {

        /// <summary>
        /// 初始化接口
        /// </summary>
        public void Initialize()
        {
            // 插件注册
            ElteRio.KnAdapters.RegisterAdapter(adapter);
            // 打开所有表格
            adapter.OnReceiveOpenForm += adapter_OnReceiveOpenForm;
            // 设置表格显示模式
            adapter.OnReceiveStyle += adapter_OnReceiveStyle;
        }


        /// <summary>
        /// 设置表格样式
        /// </summary>
        void adapter_OnReceiveStyle(KnProductParamsStyle style)
        {
            // Only the stored style changes here; it is used by dialogs opened after this point.
            modeStyle = style;
        }

        /// <summary>
        /// 打开所有产品表格
        /// </summary>
        void adapter_OnReceiveOpenForm()
        {
            var knProduct = new KnProduct();
            // The style must be applied before ShowDialog so the dialog displays with it.
            knProduct.InitFormStyle(modeStyle);
            knProduct.ShowDialog();
        }


        /// <summary>
        /// 适配器
        /// </summary>
        KnProductParamAdapter adapter = new KnProductParamAdapter();

        /// <summary>
        /// 显示模式
        /// </summary>
        private KnProductParamsStyle modeStyle = new KnProductParamsStyle();







        public void SetParam(params object[] param)
        {

        }
        public void UnInitialize()
        {
            // Disposes the adapter created with this plugin instance.
            adapter.Dispose();
        }
        public string GetPluginID()
        {
            return "KnProductParams";
        }
        public object GetControl()
        {
            return null;
        }

        public KnPluginType GetPluginType()
        {
            return KnPluginType.ProductParam;
        }
    }
}
