/*
 * Plugin entry point for the notice viewer. Initialize registers an adapter and subscribes to its
 * two events: one stores a style, the other opens a modal KnNoticeCoentnt window for a list of
 * notice fields using the last stored style. UnInitialize disposes the adapter; the plugin has no
 * embedded control, and SetParam ignores its arguments.
 */
using DorriVik.BravaTor;
using ElteRio;
using ElteRio.FuncAdapter;
using ElteRio.TradeApi;
using KNPlugin;
using System.Collections.Generic;

namespace KNNoticeCoentent
{
    public class KnNoticeCoentntPlugin : KnIPlugin
    {
        /// <summary>
        /// 适配器
        /// </summary>
        private KnNoticeCoentntAdapter adapter = new KnNoticeCoentntAdapter();
        /// <summary>
        /// The default style is used until the adapter's style event supplies one, and each window
        /// opened afterwards gets the newest.
        /// </summary>
        private KnNoticeCoentntStyle style = new KnNoticeCoentntStyle();

        public void Initialize()
        {
            KnAdapters.RegisterAdapter(adapter);
            adapter.OnSetStyle += new KnNoticeCoentntAdapter.SetStyle(adapter_OnSetStyle);
            adapter.OnShowNoticeCoentnt += new KnNoticeCoentntAdapter.ShowNoticeCoentnt(adapter_OnShowNoticeCoentnt);
        }

        void adapter_OnShowNoticeCoentnt(List<KNTNoticeField> data)
        {
            KnNoticeCoentnt frame = new KnNoticeCoentnt(data);
            frame.SetStyle(style);
            frame.ShowDialog();
        }

        void adapter_OnSetStyle(KnNoticeCoentntStyle style)
        {
            this.style = style;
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
            return "NoticeCoentnt";
        }

        public object GetControl()
        {
            return null;
        }

        public KnPluginType GetPluginType()
        {
            return KnPluginType.NoticeCoentnt;
        }
    }
}
