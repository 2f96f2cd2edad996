/*
 * Names the kinds a plug-in can report from GetPluginType(); the modify-password plug-in reports
 * FUNCTION and both risk plug-ins report RiskControl.
 */
namespace KNPlugin
{
    /// <summary>
    /// Kind of a plug-in, as each plug-in reports it from GetPluginType().
    /// </summary>
    public enum KnPluginType
    {
        /// <summary>
        /// Values run from 0 in declaration order (AfterwardsTip = 0, ContitionSheet = 1), so
        /// inserting a member shifts every later number.
        /// </summary>
        AfterwardsTip,
        ContitionSheet,
        DisplayPlugin,
        FUNC,
        FUNCTION,
        InformationPanel,
        KnFundDetailPlug,
        KnMainModule,
        KnMarketGrid,
        KnOrderDetail,
        KnPluginGrid,
        KnPlugin_Type_Assist,
        KnPosition,
        KnSetGridPlugin,
        KnWorkspace,
        KpBottom,
        MainPlugin,
        NoticeCoentnt,
        OrderInsert,
        ProductParam,
        RiskControl,
        TabControl,
        ToolCtrl,
        TradeDetail,
        kpt_SetCondition,
        plugin_knTool,
        常规控件,
        计算指标插件
    }
}
