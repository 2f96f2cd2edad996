using System;
using System.Runtime.InteropServices;

namespace ElteRio.TradeApi
{
    /// <summary>
    /// 查询子账户结算信息响应
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct KNTQrySettlementInfoRespField
    {
        /// <summary>
        /// 交易日
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public string tradingDay;
        /// <summary>
        /// 子账号
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string subAccountID;
        /// <summary>
        /// 投资者结算结果
        /// </summary>
        public int sequenceNo;
        /// <summary>
        /// 消息正文
        /// </summary>
        public IntPtr content;
        /// <summary>
        /// content域的长度
        /// </summary>
        public int contentLength;
    }
}
