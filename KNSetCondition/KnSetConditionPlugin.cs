/*
 * Connects a condition-setting dialog to the host through an adapter that Initialize registers and
 * whose two events it subscribes to. A style event stores the style for later dialogs. A data
 * event builds a fresh dialog, styles and fills it, and shows it modally. It then passes the OK
 * result and the dialog's condition back to the adapter.
 */
using System;
using KNPlugin;
using ElteRio;
using ElteRio.FuncAdapter;
using DorriVik.BravaTor;
using System.Windows.Forms;

namespace KNSetCondition
{
    /// <summary>
    /// 委托设置插件信息
    /// </summary>
    public class KnSetConditionPlugin : KnIPlugin
    {
        /// <summary>
        /// GetControl returns this instance, which each data event replaces, so callers get the
        /// most recent dialog.
        /// </summary>
        KnSetCondition setCondition = new KnSetCondition();

        KnSetConditionAdapter adapter = new KnSetConditionAdapter();
        KnSetConditionStyle style = new KnSetConditionStyle();

        public void Initialize()
        {
            KnAdapters.RegisterAdapter(adapter);
            // Initialize must run first; without these subscriptions adapter events reach no
            // handler.
            adapter.OnSetConditionData += new KnSetConditionAdapter.SetConditionData(adapter_OnSetConditionData);
            adapter.OnSetConditionStyle += new KnSetConditionAdapter.SetConditionStyle(adapter_OnSetConditionStyle);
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
            return Properties.Resources.PluginID;
        }

        public Object GetControl()
        {
            if (setCondition == null)
            {
                setCondition = new KnSetCondition();
            }
            return setCondition;
        }

        public KnPluginType GetPluginType()
        {
            return KnPluginType.kpt_SetCondition;
        }

        void adapter_OnSetConditionData(string user, string instrument, KNTDirection direction, KNTOffset offset, KNTHedgeFlag hedeg, KNTPriceType priceType, double price, Int32 overPrice, int volume
            , double minTick)
        {
            // A new dialog per request keeps an earlier request's entries from carrying over.
            setCondition = new KnSetCondition();
            //设置样式
            setCondition.SetStyle(style);

            setCondition.IniView(user, instrument, direction, offset, hedeg, priceType, price, overPrice, volume, minTick);

            setCondition.OnShowRiskConditionTip += new KnSetCondition.ShowRiskConditionTip(setCondition_OnShowRiskConditionTip);
            bool dResult = setCondition.ShowDialog() == DialogResult.OK;

            // The result is sent before the condition, and the condition is sent even when the
            // dialog was cancelled.
            adapter.SetConditionSetResult(dResult);

            adapter.SetKnCondition(setCondition.condition);
        }

        void adapter_OnSetConditionStyle(KnSetConditionStyle style)
        {
            // Only dialogs created after this call use the new style.
            this.style = style;
        }

        void setCondition_OnShowRiskConditionTip()
        {
            // A risk-tip request from the dialog is forwarded as a host message.
            KnAdapters.SendMessage(KnAdapter.ADAPTERRISKCONDITIONTIP, KnOperMessage.OPENRISKCONDITIONTIP, false);
        }
    }
}
