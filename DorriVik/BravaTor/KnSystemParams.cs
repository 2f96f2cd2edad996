/*
 * Keeps one user's order-entry, double-click, shortcut-key and reminder settings as public fields
 * whose initializers supply the defaults, so a fresh instance is already a complete default
 * profile. The [Serializable] mark lets the object be persisted as a whole. Copy builds a second
 * instance field by field, so reassigning a field of the copy leaves the source untouched. Copy
 * assigns each of the fifty fields, so a new field must be added both here and in Copy, or every
 * copy will quietly fall back to that field's default.
 */
using System;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// Because all state lives in public fields, the field names themselves form the persisted
    /// shape. Renaming one changes what is written, and data saved under the old name no longer
    /// maps onto it.
    /// </summary>
    [Serializable]
    public class KnSystemParams
    {


        #region 下单参数
        /// <summary>
        /// 是否弹出下单弹出确认，true弹出
        /// </summary>
        public bool tIOrderAffirm = true;

        /// <summary>
        /// 下单开仓数量
        /// </summary>
        public int tOpenVolume = 1;

        /// <summary>
        /// 下单限定手数
        /// </summary>
        public int tIOrderMaxVolume = 1000;

        /// <summary>
        /// 平仓默认手数,0表示跟随开仓手数
        /// </summary>
        public int tCloseDefaultVolume = 0;

        /// <summary>
        /// 下单操作品种焦点定位(0默认，1委买，2最新价，3委卖)
        /// </summary>
        public int tInstFocusPosition = 3;

        /// <summary>
        /// 下单后品种焦点保持原有焦点(3委卖，2最新价，)
        /// </summary>
        public int tIOLaterFocusPosition = 3;

        /// <summary>
        /// 下单后品种清除方式(4不清除，3清除数量，2清除方向，1清除操作)
        /// </summary>
        public int tIOLaterClearWay = 4;

        /// <summary>
        /// 委托单点击品种留空方向（1买入，0卖出）
        /// </summary>
        public int tClickMarketDirection = 0;

        /// <summary>
        /// 委托单点击更改品种后清除或取反买入卖出状态（bool:是否取反）
        /// </summary>
        public bool tClickMarketCtlNegation = false;

        /// <summary>
        /// 来自下单界面切换品种 品种超价下单参数
        /// </summary>
        public int tCutInstrumentOffset = 0;
        /// <summary>
        /// 来自下单界面切换品种 品种价格参数
        /// </summary>
        public KNTPriceType tCutInstrumentPriceType = KNTPriceType.CompetitorsPrice;

        #endregion

        #region 双击下单参数

        /// <summary>
        /// 双击持仓单是否弹出确认弹窗
        /// </summary>
        public bool lOperationalAffirm = true;
        /// <summary>
        /// 双击委托单是否可撤
        /// </summary>
        public bool lDoubleClickCancel = true;
        /// <summary>
        /// 双击持仓单是否可平
        /// </summary>
        public bool lDoubleClickClose = true;
        /// <summary>
        /// 双击持仓单，选择平仓价格参数
        /// </summary>
        public KNTPriceType lClosePriceType = KNTPriceType.CompetitorsPrice;
        /// <summary>
        /// 双击持仓单，选择平仓数量参数
        /// </summary>
        public int lCloseDefaultVolume = 0;
        /// <summary>
        /// 双击持仓单是否可反转
        /// </summary>
        public bool lReversePosition = true;
        /// <summary>
        /// 双击持仓单，选择反转价格参数
        /// </summary>
        public KNTPriceType lRPositionPriceType = KNTPriceType.CompetitorsPrice;
        /// <summary>
        /// 双击持仓单是否可开仓
        /// </summary>
        public bool lLockPosition = true;
        /// <summary>
        /// 双击持仓单，选择开仓价格参数
        /// </summary>
        public KNTPriceType lLPositionPriceType = KNTPriceType.CompetitorsPrice;
        #endregion

        #region 快捷操作参数
        /// <summary>
        /// 快捷栏是否锁定下单相关功能
        /// </summary>
        public bool kLockIOrderControl = true;
        /// <summary>
        /// 快捷栏点击触发弹窗
        /// </summary>
        public bool kOperationalAffirm = true;

        /// <summary>
        /// 快捷栏买开参数
        /// </summary>
        public string ktBuyOpen = string.Empty;
        /// <summary>
        /// Price type used together with the ktBuyOpen shortcut entry above. Like every other
        /// price-type field here it starts at CompetitorsPrice, and Copy carries it over alongside
        /// its string.
        /// </summary>
        public KNTPriceType ktBuyOpenPriceType = KNTPriceType.CompetitorsPrice;
        /// <summary>
        /// 快捷栏卖开参数
        /// </summary>
        public string ktSellOpen = string.Empty;
        /// <summary>
        /// Pairs with ktSellOpen in the same way. The string and its price type are separate
        /// fields, so changing one never resets the other.
        /// </summary>
        public KNTPriceType ktSellOpenPriceType = KNTPriceType.CompetitorsPrice;
        /// <summary>
        /// 快捷栏买平参数
        /// </summary>
        public string ktBuyClose = string.Empty;
        /// <summary>
        /// Companion of ktBuyClose. Each of the four open and close shortcut entries owns its own
        /// price type, so buy-close can differ from sell-close.
        /// </summary>
        public KNTPriceType ktBuyClosePriceType = KNTPriceType.CompetitorsPrice;
        /// <summary>
        /// 快捷栏卖平参数
        /// </summary>
        public string ktSellClose = string.Empty;
        /// <summary>
        /// Companion of ktSellClose. The cancel, clear-position and view shortcut strings that
        /// follow have no price type, so only these four entries carry one.
        /// </summary>
        public KNTPriceType ktSellClosePriceType = KNTPriceType.CompetitorsPrice;
        /// <summary>
        /// 快捷栏撤单参数
        /// </summary>
        public string ktCancelOrder = string.Empty;
        /// <summary>
        /// 快捷栏清仓参数
        /// </summary>
        public string ktClearPosition = string.Empty;
        /// <summary>
        /// 快捷栏交易栏显示切换
        /// </summary>
        public string ktTradeControlVisible = string.Empty;
        /// <summary>
        /// 快捷栏品种上移
        /// </summary>
        public string kmUpInstrument = string.Empty;
        /// <summary>
        /// 快捷栏品种下移
        /// </summary>
        public string kmDownInstrument = string.Empty;
        /// <summary>
        /// 快捷栏分时图左移
        /// </summary>
        public string kmLeftTranslation = string.Empty;
        /// <summary>
        /// 快捷栏分时图右移
        /// </summary>
        public string kmRightTranslation = string.Empty;
        /// <summary>
        /// 快捷栏K线图数据放大
        /// </summary>
        public string kmCandletickZoomIn = string.Empty;
        /// <summary>
        /// 快捷栏K线图数据缩小
        /// </summary>
        public string kmCandletickZoomOut = string.Empty;
        /// <summary>
        /// 快捷栏框选查询
        /// </summary>
        public string kmAreaStatistics = string.Empty;
        /// <summary>
        /// 快捷栏买卖盘切换
        /// </summary>
        public string kmHandicapVisible = string.Empty;
        /// <summary>
        /// 快捷栏刷新数据
        /// </summary>
        public string kmRefreshData = string.Empty;
        /// <summary>
        /// 快捷栏删除所有划线
        /// </summary>
        public string kmClearDrawLine = string.Empty;
        /// <summary>
        /// 快捷栏切换图层
        /// </summary>
        public string kmCutLayer = string.Empty;
        /// <summary>
        /// 快捷栏切换指标
        /// </summary>
        public string kmCutIndicator = string.Empty;
        #endregion

        #region 提醒设置
        /// <summary>
        /// 成交提醒方式
        /// </summary>
        public int mTradeTip = 0;
        /// <summary>
        /// 委托提醒方式
        /// </summary>
        public int mIOrderTip = 0;
        /// <summary>
        /// 撤单提醒方式
        /// </summary>
        public int mICancelTip = 0;
        /// <summary>
        /// 条件单触发提醒方式
        /// </summary>
        public int mIConditionTip = 0;
        /// <summary>
        /// 下次不再提醒全部条件单
        /// </summary>
        public bool riskConditionTipNextTimeNoMind = false;
        #endregion

        /// <summary>
        /// Returns a new instance whose fields equal this one's. The new object first receives all
        /// field-initializer defaults, then the initializer below overwrites each of them, so no
        /// default survives for any listed field.
        /// </summary>
        public KnSystemParams Copy()
        {
            // Each assignment is independent, so their order has no effect. Ints and bools are
            // values and strings are immutable, so a later edit to one of those fields in either
            // instance never shows in the other. Example: with tOpenVolume = 5, the copy holds 5,
            // and setting copy.tOpenVolume = 2 leaves the source at 5. The last two assignments
            // sit outside the grouped order, which is easy to miss when checking this list against
            // the fields.
            return new KnSystemParams { kLockIOrderControl = this.kLockIOrderControl, kmAreaStatistics = this.kmAreaStatistics, kmCandletickZoomIn = this.kmCandletickZoomIn, kmCandletickZoomOut = this.kmCandletickZoomOut, kmClearDrawLine = this.kmClearDrawLine, kmCutIndicator = this.kmCutIndicator, kmCutLayer = this.kmCutLayer, kmDownInstrument = this.kmDownInstrument, kmHandicapVisible = this.kmHandicapVisible, kmLeftTranslation = this.kmLeftTranslation, kmRefreshData = this.kmRefreshData, kmRightTranslation = this.kmRightTranslation, kmUpInstrument = this.kmUpInstrument, kOperationalAffirm = this.kOperationalAffirm, ktBuyClose = this.ktBuyClose, ktBuyClosePriceType = this.ktBuyClosePriceType, ktBuyOpen = this.ktBuyOpen, ktBuyOpenPriceType = this.ktBuyOpenPriceType, ktCancelOrder = this.ktCancelOrder, ktClearPosition = this.ktClearPosition, ktSellClose = this.ktSellClose, ktSellClosePriceType = this.ktSellClosePriceType, ktSellOpen = this.ktSellOpen, ktSellOpenPriceType = this.ktSellOpenPriceType, ktTradeControlVisible = this.ktTradeControlVisible, lCloseDefaultVolume = this.lCloseDefaultVolume, lClosePriceType = this.lClosePriceType, lDoubleClickCancel = this.lDoubleClickCancel, lDoubleClickClose = this.lDoubleClickClose, lLockPosition = this.lLockPosition, lLPositionPriceType = this.lLPositionPriceType, lOperationalAffirm = this.lOperationalAffirm, lReversePosition = this.lReversePosition, lRPositionPriceType = this.lRPositionPriceType, mICancelTip = this.mICancelTip, mIOrderTip = this.mIOrderTip, mTradeTip = this.mTradeTip, tClickMarketCtlNegation = this.tClickMarketCtlNegation, tClickMarketDirection = this.tClickMarketDirection, tCloseDefaultVolume = this.tCloseDefaultVolume, tCutInstrumentOffset = this.tCutInstrumentOffset, tCutInstrumentPriceType = this.tCutInstrumentPriceType, tInstFocusPosition = this.tInstFocusPosition, tIOLaterClearWay = this.tIOLaterClearWay, tIOLaterFocusPosition = this.tIOLaterFocusPosition, tIOrderAffirm = this.tIOrderAffirm, tIOrderMaxVolume = this.tIOrderMaxVolume, tOpenVolume = this.tOpenVolume,mIConditionTip=this.mIConditionTip,riskConditionTipNextTimeNoMind=this.riskConditionTipNextTimeNoMind };
        }
    }
}
