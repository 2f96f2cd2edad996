namespace ElteRio.ISM
{
    /// <summary>
    /// 订阅类型
    /// </summary>
    public enum SubcriptionType
    {
        /// <summary>
        /// Default value, meaning no subscription kind has been set.
        /// </summary>
        None,
        /// <summary>
        /// K线
        /// </summary>
        CandlestickData,
        /// <summary>
        /// 深度行情
        /// </summary>
        MarketDepth,
        /// <summary>
        /// 快照行情
        /// </summary>
        MarketData,
    }
}
