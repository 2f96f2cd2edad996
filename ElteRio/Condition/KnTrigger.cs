namespace ElteRio.Condition
{
    /// <summary>
    /// 条件单触发方式
    /// </summary>
    public enum KnTrigger
    {
        /// <summary>
        /// 最新价|买入价|卖出价
        /// </summary>
        Price,
        /// <summary>
        /// 时间
        /// </summary>
        Time,
        /// <summary>
        /// 交易所
        /// </summary>
        OnExchange,
        /// <summary>
        /// 集合竞价
        /// </summary>
        CallAuction,
        /// <summary>
        /// 人工触发
        /// </summary>
        Manual,
    }
}
