using System;

using System.Xml.Serialization;
namespace DorriVik.BravaTor
{
    /// <summary>
    /// 窗体风格实体
    /// </summary>
    [Serializable]
    public class KnFormStyle
    {
        /// <summary>
        /// 客户端数据风格
        /// </summary>

        public KnClientStyle clientStyle = new KnClientStyle();
        /// <summary>
        /// 客户场景风格
        /// </summary>
        public KnTabStyle tabStyle = new KnTabStyle();
        /// <summary>
        /// 工具面板风格
        /// </summary>
        public KnToolStyle toolStyle = new KnToolStyle();
        /// <summary>
        /// 大小枚举面板风格
        /// </summary>
        public KnSizerToolStyle sizerToolStyle = new KnSizerToolStyle();

        /// <summary>
        /// 资金详情的风格
        /// </summary>
        public KnFundDetailStyle fundDetailStyle = new KnFundDetailStyle();

        /// <summary>
        /// 下单面板的风格
        /// </summary>
        public KnOrderPlateStyle orderPlateStyle = new KnOrderPlateStyle();

        /// <summary>
        /// 持仓面板的风格
        /// </summary>
        public KnPositionStyle positionStyle = new KnPositionStyle();

        /// <summary>
        /// 成交记录的风格
        /// </summary>
        public KnRecordStyle recordStyle = new KnRecordStyle();

        /// <summary>
        /// 条件单的风格
        /// </summary>
        public KnConditionSheetStyle conditionStyle = new KnConditionSheetStyle();

        /// <summary>
        /// 委托
        /// </summary>
        public KnTradeDelegeteStyle delegateStyle = new KnTradeDelegeteStyle();
        /// <summary>
        /// K线FORM的风格
        /// </summary>
        public KnCandlestickStyle candlestickStyle = new KnCandlestickStyle();

        /// <summary>
        /// 分时图的风格
        /// </summary>
        public KnTickStyle tickStyle = new KnTickStyle();

        /// <summary>
        /// 行情的风格
        /// </summary>
        public KnGridStyle marketGridStyle = new KnGridStyle();

        /// <summary>
        /// 自选的风格
        /// </summary>
        public KnGridStyle optionalGridStyle = new KnGridStyle();

        /// <summary>
        /// 设置中心
        /// </summary>
        public KnSetSystemParamsStyle systemParamsStyle = new KnSetSystemParamsStyle();

        /// <summary>
        /// 底部状态栏
        /// </summary>
        public KnBottomStatusStyle bottomStatusStyle = new KnBottomStatusStyle();
        /// <summary>
        /// 菜单栏
        /// </summary>
        public KnMenuStyle menuStyle = new KnMenuStyle();
        /// <summary>
        /// 风控设置中心
        /// </summary>
        public KnRiskSetStyle riskSetStyle = new KnRiskSetStyle();
        /// <summary>
        /// 账户入金中心
        /// </summary>
        public KnCapitalStyle capitalStyle = new KnCapitalStyle();
        /// <summary>
        /// XmlSerializer writes public fields under their field names, so renaming any field here
        /// changes the element name, and older saved files would no longer fill that field.
        /// </summary>
        public KnRiskPointStyle riskPointStyle = new KnRiskPointStyle();
        /// <summary>
        /// 设置风控参数
        /// </summary>
        public KnRiskParamStyle riskParamStyle = new KnRiskParamStyle();
        /// <summary>
        /// 风控确认风格
        /// </summary>
        public KnRiskConfirmStyle confirmStyle = new KnRiskConfirmStyle();
        /// <summary>
        /// 行情事后提示风格
        /// </summary>
        public KnAfterwardsTipStyle afterwardsTipStyle = new KnAfterwardsTipStyle();
        /// <summary>
        /// 搜索引擎
        /// </summary>
        public KnSearchEngineStyle serchEnginStyle = new KnSearchEngineStyle();
        /// <summary>
        /// 结算报告
        /// </summary>
        public KnSettlementStyle settlementStyle = new KnSettlementStyle();
        /// <summary>
        /// 风控统计
        /// </summary>
        public KnRiskBookStyle riskBookStyle = new KnRiskBookStyle();
        /// <summary>
        /// 持仓分布图
        /// </summary>
        public KnPositionLineStyle positionLineStyle = new KnPositionLineStyle();
        /// <summary>
        /// 划线下单节点
        /// </summary>
        public KnDrawLineStyle drawLineStyle = new KnDrawLineStyle();
        /// <summary>
        /// 划线下单条件
        /// </summary>
        public KnConditionLineStyle conditionLineStyle = new KnConditionLineStyle();
        /// <summary>
        /// 补差
        /// </summary>
        public DrateBexfactorStyle handicapStyle = new DrateBexfactorStyle();
        /// <summary>
        /// 操作断线风格
        /// </summary>
        public KnDisconnectStyle disconnectStyle = new KnDisconnectStyle();
        /// <summary>
        /// 平仓选择风格
        /// </summary>
        public KnFlatSelectStyle flatSelectStyle = new KnFlatSelectStyle();
        /// <summary>
        /// 公告显示框
        /// </summary>
        public KnNoticeCoentntStyle noticeCoentntStyle = new KnNoticeCoentntStyle();
        /// <summary>
        /// 设置行情列表风格
        /// </summary>
        public KnSetGridStyleFormStyle setGridStyleFormStyle = new KnSetGridStyleFormStyle();
        /// <summary>
        /// 设置行情列表中的列
        /// </summary>
        public KnSetGridColumnFormStyle setGridColumnFormStyle = new KnSetGridColumnFormStyle();
        /// <summary>
        /// 交易登录界面
        /// </summary>
        public KnTradeLoginStyle tradeLoginStyle = new KnTradeLoginStyle();
        /// <summary>
        /// Each field is created when it is declared. If an element is missing from a loaded file,
        /// that field keeps the defaults of its own style class.
        /// </summary>
        public KnAboutStyle aboutStyle = new KnAboutStyle();
        public KnModifyPwdStyle modifyPwdStyle = new KnModifyPwdStyle();
        public KnHistorySettlementStyle historySettlementStyle = new KnHistorySettlementStyle();
        public KnProductParamsStyle productParamStyle = new KnProductParamsStyle();
        public KnRiskConditionTipStyle riskConditionTipStyle = new KnRiskConditionTipStyle();
        /// <summary>
        /// 消息弹出窗口
        /// </summary>
        public KnMessageBoxStyle messageBoxStyle = new KnMessageBoxStyle();
        /// <summary>
        /// 商品选取画面
        /// </summary>
        public KnInstrumentSelectorStyle instrumentManageStyle = new KnInstrumentSelectorStyle();
        public KnOneInstrumentStyle oneInstrumentStyle = new KnOneInstrumentStyle();
        /// <summary>
        /// 附属窗口风格
        /// </summary>
        public KnWindowStyle windowStyle = new KnWindowStyle();
        /// <summary>
        /// This is the last member, so it is written last. XmlSerializer writes fields in the order
        /// they are declared, and reordering them changes the layout of saved files.
        /// </summary>
        public KnMultiTabControlStyle multiTabControlStyle = new KnMultiTabControlStyle();

    }
}
