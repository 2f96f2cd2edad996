using DorriVik.BravaTor;
using System.Runtime.InteropServices;

namespace ElteRio.TradeApi
{
    /// <summary>
    /// Native layout: one fill. orderIndex links it to its KNTOrderField, and several fills may
    /// share one order.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct KNTTradeField
    {
        /// <summary>
        /// 委托序号
        /// </summary>
        public int orderIndex;
        /// <summary>
        /// 子账户ID
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
        public string subAccountID;
        /// <summary>
        /// 子账户名称
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string subAccountName;
        /// <summary>
        /// 交易所名称
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string exchangeName;
        /// <summary>
        /// 合约代码
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public string instrumentID;
        /// <summary>
        /// 报单操作员
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string operatorID;
        /// <summary>
        /// 成交编号
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
        public string tradeID;
        /// <summary>
        /// 交易方向
        /// </summary>
        public KNTDirection direction;
        /// <summary>
        /// 开平标志
        /// </summary>
        public KNTOffset offsetFlag;
        /// <summary>
        /// 投机套保标志
        /// </summary>
        public KNTHedgeFlag hedgeFlag;
        /// <summary>
        /// 价格
        /// </summary>
        public double price;
        /// <summary>
        /// 数量
        /// </summary>
        public int volume;
        /// <summary>
        /// 成交日期
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public string tradeDate;
        /// <summary>
        /// 成交时间
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public string tradeTime;
        /// <summary>
        /// 成交类型
        /// </summary>
        public KNTTradeType tradeType;
        /// <summary>
        /// 成交成本
        /// </summary>
        public double commission;
        /// <summary>
        /// 成交序号
        /// </summary>
        public int sequenceNo;
        /// <summary>
        /// 用户强平标志
        /// </summary>
        public int userForceClose;
        /// <summary>
        /// Request ID that links this fill to the request that caused it.
        /// </summary>
        public int requestID;
    }
}
