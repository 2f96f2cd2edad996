using ElteRio;
using ElteRio.TradeApi;
using DorriVik.BravaTor;

namespace ElteRio.TradeAdapter
{
    /// <summary>
    /// 设置合约
    /// </summary>
    public struct SetInstrumentField
    {
        /// <summary>
        /// 合约信息
        /// </summary>
        public KNInstrumentField instrumentData;
        /// <summary>
        /// 行情数据存在
        /// </summary>
        public bool mdExists;//是否包含行情数据
        /// <summary>
        /// 行情数据
        /// </summary>
        public KNDtSrvMarketDataField marketData;//行情数据
        /// <summary>
        /// 配置方向
        /// </summary>
        public bool bDirection;
        /// <summary>
        /// 配置开平
        /// </summary>
        public bool bOffset;
        /// <summary>
        /// 配置价格
        /// </summary>
        public bool bPrice;
        /// <summary>
        /// 配置投机套保
        /// </summary>
        public bool bHedge;
        /// <summary>
        /// 方向
        /// </summary>
        public KNTDirection direction;
        /// <summary>
        /// 开平
        /// </summary>
        public KNTOffset offset;
        /// <summary>
        /// 价格类型
        /// </summary>
        public KNTPriceType priceType;
        /// <summary>
        /// 投机套保
        /// </summary>
        public KNTHedgeFlag hedge;
        /// <summary>
        /// 报单价
        /// </summary>
        public double price;
        /// <summary>
        /// Tag for the module that set the instrument, so a handler can tell where the change came
        /// from.
        /// </summary>
        public string fromSource;
    }
}
