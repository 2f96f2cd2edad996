namespace ElteRio.CacheFile
{
    /// <summary>
    /// Describes one batch of a history K-line query; one query may yield several batches.
    /// </summary>
    public struct RspQryInfo
    {
        /// <summary>
        /// 合约
        /// </summary>
        public string instrumentID;
        /// <summary>
        /// K线周期单位
        /// </summary>
        public byte unit;
        /// <summary>
        /// k线周期类型
        /// </summary>
        public byte type;
        /// <summary>
        /// 当前周期本批次K线个数
        /// </summary>
        public int count;
        /// <summary>
        /// 起始时间
        /// </summary>
        public long startTime;
        /// <summary>
        /// 结束时间
        /// </summary>
        public long endTime;
        /// <summary>
        /// Request ID of the cached query this batch belongs to, kept apart from the server request
        /// ID.
        /// </summary>
        public int CacheQryRequestID;
    }
}
