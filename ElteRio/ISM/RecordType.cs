namespace ElteRio.ISM
{
    /// <summary>
    /// 订阅记录
    /// </summary>
    public enum RecordType
    {
        /// <summary>
        /// 使用数量改变
        /// </summary>
        RefCountChanged,
        /// <summary>
        /// 重置
        /// </summary>
        Reset,
        /// <summary>
        /// 添加区间统计
        /// </summary>
        AddTimeSpan,
        /// <summary>
        /// 执行订阅
        /// </summary>
        DoSub,
        /// <summary>
        /// 执行退订
        /// </summary>
        DoUnsub,
        /// <summary>
        /// 重新连接成功
        /// </summary>
        NetworkConnectedSub,
        /// <summary>
        /// 行情数据被标记可以退订
        /// </summary>
        MarketDataDontNeedUnSub,
        /// <summary>
        /// 网络中断
        /// </summary>
        NetworkDisconnected,
    }
}
