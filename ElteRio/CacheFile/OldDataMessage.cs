namespace ElteRio.CacheFile
{
    /// <summary>
    /// //合约时间范围
    /// </summary>
    public struct OldDataMessage
    {
        /// <summary>
        /// 最大更新时间
        /// </summary>
        public long maxUpdateTime;
        /// <summary>
        /// 最小更新时间
        /// </summary>
        public long minUpdateTime;
        /// <summary>
        /// 本地数据最新时间
        /// </summary>
        public long maxTradeTime;
        /// <summary>
        /// 本地数据最久时间
        /// </summary>
        public long minTradeTime;
    }
}
