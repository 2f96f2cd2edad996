/*
 * Registers a grid-settings adapter and answers its events by opening modal dialogs for grid style
 * and column settings. Initialize registers the adapter and subscribes four handlers. Two handlers
 * only store form-style objects, and later dialogs apply them. The other two build a fresh dialog,
 * apply the stored form style, load the passed data and report to the adapter whether the user
 * pressed OK. The stored form styles keep their default instances until a set event replaces them,
 * and they persist across requests.
 */
using System.Collections.Generic;
using KNPlugin;
using System.Windows.Forms;
using DorriVik.BravaTor;
using ElteRio.ConfigAdapter;
using ElteRio;
using DorriVik;
namespace KNSetGrid
{
    /// <summary>
    /// 核心插件 
    /// </summary>
    public class KnSetGridPlugin : KnIPlugin
    {
        /// <summary>
        /// 自定义適配器实例
        /// </summary>
        KnSetGridAdapter adapter = new KnSetGridAdapter();
        /// <summary>
        /// 设置列表列样式实体
        /// </summary>
        KnSetGridColumnFormStyle setGridColumnFormStyle=new KnSetGridColumnFormStyle();
        /// <summary>
        /// 设置列表样式Form框样式实体
        /// </summary>
        KnSetGridStyleFormStyle setGridStyleFormStyle=new KnSetGridStyleFormStyle();
        /// <summary>
        /// 列样式实体
        /// </summary>
        Dictionary<string, KnGridColumnStyle> gridColumnStyles = new Dictionary<string, KnGridColumnStyle>();
        /// <summary>
        /// 样式实体
        /// </summary>
        KnGridStyle gridStyle = new KnGridStyle();
        /// <summary>
        /// 初始化插件
        /// </summary>
        public void Initialize()
        {
            // None of the handlers below respond until Initialize has run, so it must come before
            // the adapter raises any events.
            KnAdapters.RegisterAdapter(adapter);
            adapter.OnSetGridStyleFormStyle += new KnSetGridAdapter.SetGridStyleFormStyle(adapter_OnSetGridStyleFormStyle);
            adapter.OnSetGridColumnFormStyle += new KnSetGridAdapter.SetGridColumnFormStyle(adapter_OnSetGridColumnFormStyle);
            adapter.OnShowSetGridStyleForm += new KnSetGridAdapter.ShowSetGridStyleForm(adapter_OnShowSetGridStyleForm);
            adapter.OnShowSetGridColumnForm += new KnSetGridAdapter.ShowSetGridColumnForm(adapter_OnShowSetGridColumnForm);
        }

        /// <summary>
        /// 设置参数
        /// </summary>
        /// <param name="param"></param>
        public void SetParam(params object[] param)
        {

        }

        /// <summary>
        /// 反初始化插件
        /// </summary>
        public void UnInitialize()
        {
            // Teardown is left entirely to the adapter's Dispose.
            adapter.Dispose();
        }

        /// <summary>
        /// 取得插件名称
        /// </summary>
        /// <returns></returns>
        public string GetPluginID()
        {
            return "KnSetGrid";
        }

        /// <summary>
        /// 取得显示控件对象
        /// </summary>
        /// <returns></returns>
        public object GetControl()
        {
            // Returns the plugin object itself rather than a control, because the dialogs are
            // created per request in the handlers.
            return this;
        }

        /// <summary>
        /// 取得插件类型
        /// </summary>
        /// <returns></returns>
        public KnPluginType GetPluginType()
        {
            return KnPluginType.KnSetGridPlugin;
        }

        void adapter_OnSetGridStyleFormStyle(KnSetGridStyleFormStyle style)
        {
            // Replaces the stored form style, which takes effect only for style dialogs opened
            // after this point.
            this.setGridStyleFormStyle = style;
        }

        /// <summary>
        /// 触发样式
        /// </summary>
        /// <param name="style"></param>
        void adapter_OnSetGridColumnFormStyle( KnSetGridColumnFormStyle style)
        {
           this.setGridColumnFormStyle = style;
        }

        /// <summary>
        /// 触发显示设置列表窗体
        /// </summary>
        /// <param name="columnStyles"></param>
        /// <param name="gridName"></param>
        void adapter_OnShowSetGridColumnForm(Dictionary<string, KnGridColumnStyle> columnStyles,string gridName)
        {
            // A new dialog is built for each request, so nothing but the stored form style carries
            // over. The form style is applied before IniView loads the column data.
            KnSetGridColumns columns = new KnSetGridColumns();
            columns.SetFormStyle(setGridColumnFormStyle);
            columns.IniView(columnStyles, gridName);
            // Any result other than OK, such as Cancel or closing the window, reports false to the
            // adapter.
            if (columns.ShowDialog() == DialogResult.OK)
            {
                adapter.SetIsConfirmToSetGrid(true);
            }
            else
            {
                adapter.SetIsConfirmToSetGrid(false);
            }
        }

        /// <summary>
        /// 触发设置列表样式
        /// </summary>
        /// <param name="style"></param>
        /// <param name="gridName"></param>
        /// <param name="adapterType"></param>
        void adapter_OnShowSetGridStyleForm(KnGridStyle style, string gridName, KnAdapter adapterType)
        {
            KnSetGridStyle setGridStyle = new KnSetGridStyle();
            setGridStyle.SetFormStyle(setGridStyleFormStyle);
            setGridStyle.IniView(style, gridName, adapterType);
            if (setGridStyle.ShowDialog() == DialogResult.OK)
            {
                // The dialog's edited style goes back to the adapter only on OK, and it is set
                // before the confirmation flag.
                adapter.SetGridStyle(setGridStyle.gridStyle);

                adapter.SetIsConfirmToSetGrid(true);
            }
            else
            {
                adapter.SetIsConfirmToSetGrid(false);
            }
        }

    }
}
