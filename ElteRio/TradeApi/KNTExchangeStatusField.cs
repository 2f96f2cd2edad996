using System.Runtime.InteropServices;


namespace ElteRio.TradeApi
{
    /// <summary>
    /// Native layout: a trading-status change for an exchange, product, group or instrument. The
    /// status and reason are raw bytes whose values are set by the native side.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct KNTExchangeStatusField
    {
        /// <summary>
        /// 交易所代码
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public string exchangeID;
        /// <summary>
        /// 停止交易品种
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public string productID;
        /// <summary>
        /// 品种组编码
        /// 商品期货：品种+归属交易所
        /// 金融期货：品种+归属交易所
        /// 证券品种：板块编码
        /// 债券：品种+归属交易所
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public string groupID;
        /// <summary>
        /// 合约代码
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public string instrumentID;
        /// <summary>
        /// 合约状态
        /// </summary>
        public byte instrumentStatus;
        /// <summary>
        /// 交易阶段编号
        /// </summary>
        public int tradingSegmentSN;
        /// <summary>
        /// 进入本状态时间
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public string enterTime;
        /// <summary>
        /// 进入本状态原因
        /// </summary>
        public byte enterReason;
    }
}
