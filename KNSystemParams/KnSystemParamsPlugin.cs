using System;
using KNPlugin;
using DorriVik.BravaTor;
using System.Windows.Forms;
using ElteRio.ConfigAdapter;
using ElteRio;
using TorriBex;

namespace KNSystemParams
{
    /// <summary>
    /// 系统参数插件
    /// </summary>
    public class KnSystemParamsPlugin : KnIPlugin
    {
        /// <summary>
        /// The adapter is created with the plugin and shared by Initialize, UnInitialize and the
        /// show handler; its two events reach this plugin only after Initialize has subscribed to
        /// them.
        /// </summary>
        KnSystemParamsAdapter adapter = new KnSystemParamsAdapter();
        KnSetSystemParams setSystemParams;
        /// <summary>
        /// Stays null until the adapter raises its style event; the show handler passes whatever
        /// value is current, null included.
        /// </summary>
        KnSetSystemParamsStyle style = null; 


        #region IKnPlugin 成员
        public void Initialize()
        {
            //插件初始化。 
            //注册适配器。
            KnAdapters.RegisterAdapter(adapter);
            //订阅显示系统参数设置事件。
            adapter.OnShowSystemParams += new KnSystemParamsAdapter.ShowSystemParams(adapter_OnShowSystemParams); 
            //订阅设置系统参数风格事件。
            adapter.OnSetSystemParamsStyle += new KnSystemParamsAdapter.SetSystemParamsStyle(adapter_OnSetSystemParamsStyle); 
        }

        /// <summary>
        /// 设置接收参数
        /// </summary>
        /// <param name="param"></param>
        public void SetParam(params System.Object[] param)
        {
            // Incoming parameters are ignored.
            return;
        }

        /// <summary>
        /// 反初始化
        /// </summary>
        public void UnInitialize()
        {
            // Disposes the shared adapter; the event subscriptions made in Initialize are not
            // removed here.
            adapter.Dispose();
        }

        /// <summary>
        /// 得到插件的ID
        /// </summary>
        /// <returns></returns>
        public String GetPluginID()
        {
            return "KnSystemParams";
        }

        /// <summary>
        /// 得到控件
        /// </summary>
        /// <returns></returns>
        public Object GetControl()
        {
            // The plugin object itself is returned as its control.
            return this;
        }
        /// <summary>
        /// 插件类型
        /// </summary>
        /// <returns></returns>
        public KnPluginType GetPluginType()
        {
            return KnPluginType.KnPlugin_Type_Assist;
        }
        #endregion
        /// <summary>
        ///  设置系统风格
        /// </summary>
        /// <param name="style"></param>
        void adapter_OnSetSystemParamsStyle(DorriVik.BravaTor.KnSetSystemParamsStyle style)
        {
            // Only stores the style; it takes effect the next time the window is shown.
            this.style = style;
        }

        /// <summary>
        /// 默认显示系统参数窗体
        /// </summary>
        void adapter_OnShowSystemParams()
        {
            // A new window is built on every show request, so nothing from an earlier window is
            // reused.
            setSystemParams = new KnSetSystemParams();
            // The adapter is started before the style is applied and the view is initialised.
            adapter.Start();
            setSystemParams.SetSystemParamsStyle(style);
            setSystemParams.IniView();
            // ShowDialog blocks this handler until the modal window closes.
            setSystemParams.ShowDialog();
        }
        
    }
}
