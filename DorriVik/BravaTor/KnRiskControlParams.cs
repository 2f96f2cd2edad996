/*
 * Holds stop-loss and take-profit settings as public fields with defaults: continuous counts,
 * market price sources, order price types, per-side price adjustment switches with tick offsets,
 * cancel and re-insert switches with a cancel interval, and a default validity. Copy produces a
 * separate instance carrying every one of them.
 */
using System;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// 风险参数
    /// </summary>
    [Serializable]
    public class KnRiskControlParams
    {
        /// <summary>
        /// 止损生效列表的合约数
        /// </summary>
        public int LossContinuousCount = 1;
        /// <summary>
        /// 止损的市场价格类型
        /// </summary>
        public KnRiskMarketPriceType LossMarketPriceType = KnRiskMarketPriceType.LastPrice;
        /// <summary>
        /// 止盈生效列表的合约数
        /// </summary>
        public int ProfitContinuousCount = 1;
        /// <summary>
        /// 止盈的市场价格类型
        /// </summary>
        public KnRiskMarketPriceType ProfitMarketPriceType = KnRiskMarketPriceType.LastPrice;
        /// <summary>
        /// 止损的委托类型
        /// </summary>
        public KnRiskInsertOrderType LossPriceType = KnRiskInsertOrderType.AnyPrice;
        /// <summary>
        /// 止盈的委托类型
        /// </summary>
        public KnRiskInsertOrderType ProfitPriceType = KnRiskInsertOrderType.AnyPrice;
        /// <summary>
        /// 是否启用对价
        /// </summary>
        public bool BuyAdjustPrice = false;
        /// <summary>
        /// 偏移报单价多少档
        /// </summary>
        public int BuyAdjustOverTick = 0;
        /// <summary>
        /// 是否启用对价
        /// </summary>
        public bool SellAdjustPrice = false;
        /// <summary>
        /// 偏移报单价多少档
        /// </summary>
        public int SellAdjustOverTick = 0;
        /// <summary>
        /// 是否撤单
        /// </summary>
        public bool NeedCancelOrder = false;
        /// <summary>
        /// 撤单间隔
        /// </summary>
        public int CancelTime = 5;
        /// <summary>
        /// 是否补单 
        /// </summary>
        public bool NeedAgainInsert = false;
        /// <summary>
        /// 单类型
        /// </summary>
        public KnRiskValidity RiskDefaultValidity = KnRiskValidity.Intraday;
        //----------
        // 方法
        //----------
        /// <summary>
        /// 拷贝
        /// </summary>
        public KnRiskControlParams Copy()
        {
            // Lists all fourteen fields in a different order from their declarations, which makes
            // no difference because each assignment is independent. The ints and bools are value
            // types, so later changes to either instance do not reach the other. A field left out
            // here starts from its declared default in the copy. For example, if CancelTime were
            // left out, a source holding 10 would yield a copy holding 5.
            return new KnRiskControlParams()
            {
                LossContinuousCount = this.LossContinuousCount,
                BuyAdjustOverTick = this.BuyAdjustOverTick,
                CancelTime = this.CancelTime,
                BuyAdjustPrice = this.BuyAdjustPrice,
                LossMarketPriceType = this.LossMarketPriceType,
                LossPriceType = this.LossPriceType,
                NeedAgainInsert = this.NeedAgainInsert,
                NeedCancelOrder = this.NeedCancelOrder,
                ProfitContinuousCount = this.ProfitContinuousCount,
                ProfitMarketPriceType = this.ProfitMarketPriceType,
                ProfitPriceType = this.ProfitPriceType,
                RiskDefaultValidity = this.RiskDefaultValidity,
                SellAdjustOverTick = this.SellAdjustOverTick,
                SellAdjustPrice = this.SellAdjustPrice,
            };
        }
    }
}
