/*
 * Registers a risk-control adapter and routes its events to one risk-setting dialog at a time. A
 * position-info event creates the dialog, applies the last received style, passes it the position,
 * then starts the adapter. Market ticks and position changes reach the dialog only while it
 * exists, and ticks also only while KnRiskSet.canReceiveMarket is true. Showing the dialog is
 * modal, and the reference is cleared once it returns. Closing the dialog or uninitializing
 * disposes the adapter.
 */
using System.Windows.Forms;
using DorriVik.BravaTor;
using KNPlugin;
using ElteRio;
using ElteRio.ConfigAdapter;
using ElteRio.TradeApi;

namespace KNRiskSet
{
    public class KnPluginClass : KnIPlugin
    {
        //配置交互类
        private KnRiskControlAdapter adapter = new KnRiskControlAdapter();
        private KnRiskSet riskSet;
        private KnRiskSetStyle style;
		
		#region KnIPlugin 成员

		public void Initialize()
		{
		    KnAdapters.RegisterAdapter( adapter );
		    adapter.EventShowRiskSet += adapter_EventShowRiskSet;

		    adapter.EventMarketTick +=adapter_EventMarketTick;
		    adapter.EventPositionChange +=adapter_EventPositionChange;
		    adapter.EventReceivePositionInfo += adapter_EventReceivePositionInfo;
		    adapter.OnSetStyle += adapter_OnSetStyle;
		}

	    /// <summary>
	    /// The style is only stored here and takes effect when the next dialog is created.
	    /// </summary>
	    void adapter_OnSetStyle(KnRiskSetStyle style)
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
			return "KnRiskSet";
		}

		public object GetControl()
		{
		    return this;
		}

		public KnPluginType GetPluginType()
		{
			return KnPluginType.DisplayPlugin;
		}

		#endregion

        void adapter_EventReceivePositionInfo(string subAccount, string instrumentID, KNTSide direction, KNTHedgeFlag headFlag)
        {
            // Each position-info event replaces any earlier dialog, so only the newest one gets
            // later events.
            riskSet = new KnRiskSet();
            riskSet.SetStyle(style);
            riskSet.FormClosing += riskSet_FormClosing;
            riskSet.OnShowRiskConditionTip += riskSet_OnShowRiskConditionTip;
            riskSet.adapter_EventReceivePositionInfo(subAccount, instrumentID, direction, headFlag);

            adapter.Start();
        }

        void riskSet_FormClosing(object sender, FormClosingEventArgs e)
        {
            adapter.Dispose();
        }

        void riskSet_OnShowRiskConditionTip()
        {
            KnAdapters.SendMessage(KnAdapter.ADAPTERRISKCONDITIONTIP, KnOperMessage.OPENRISKCONDITIONTIP, false);
        }

        void adapter_EventPositionChange(KNTPositionTotalField data)
        {
            if (riskSet==null)
                return;

            riskSet.adapter_EventPositionChange(data);
        }

        void adapter_EventMarketTick(KNDtSrvMarketDataField marketData)
        {
            if (riskSet == null)
                return;

            if (!KnRiskSet.canReceiveMarket)
                return;

            riskSet.adapter_EventMarketTick(marketData);
            
        }

        void adapter_EventShowRiskSet()
        {
            if (riskSet==null)
                return;

            // ShowDialog blocks until the form closes, and clearing the field afterwards stops
            // ticks and position changes from reaching the closed form.
            riskSet.ShowDialog();
            riskSet = null;
        }

    }
}
