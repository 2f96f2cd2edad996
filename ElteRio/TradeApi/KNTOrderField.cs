using System.Runtime.InteropServices;
using DorriVik.BravaTor;


namespace ElteRio.TradeApi
{
    /// <summary>
    /// Native layout: one order record. Field order must match the native struct. Date and time are
    /// text, 8 characters plus a terminator each.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct KNTOrderField
    {
        /// <summary>
        /// 报单序号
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
        /// 委托类型
        /// </summary>
        public KNTRspOrderPriceType orderPriceType;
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
        /// 委托价格
        /// </summary>
        public double limitPrice;
        /// <summary>
        /// 数量
        /// </summary>
        public int volumeTotalOriginal;
        /// <summary>
        /// 有效期类型
        /// </summary>
        public char volumeCondition;
        /// <summary>
        /// 委托状态
        /// </summary>
        public KNTOrderStatus orderStatus;
        /// <summary>
        /// 状态信息
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 81)]
        public string orderStatusMsg;
        /// <summary>
        /// 订单优化点差
        /// </summary>
        public double priceDiffer;
        /// <summary>
        /// 成交均价
        /// </summary>
        public double tradeAvgPrice;
        /// <summary>
        /// 报单冻结手续费
        /// </summary>
        public double frozenCommission;
        /// <summary>
        /// 冻结保证金
        /// </summary>
        public double frozenMargin;
        /// <summary>
        /// 用户强平标志
        /// </summary>
        public int userForceClose;
        /// <summary>
        /// 委托类型
        /// </summary>
        public char orderType;
		/// <summary>
		/// 成交数量:报单成交全部时=报单数量 部份成交时=成交数量
		/// </summary>
		public int volumeTraded;
		/// <summary>
		/// 今成交数量
		/// </summary>
		public int volumeTotal;
        /// <summary>
        /// 报单日期
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public string insertDate;
        /// <summary>
        /// 委托时间
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public string insertTime;
        /// <summary>
        /// Front, session and request IDs together identify which login session sent the order.
        /// </summary>
        public int sessionID;
        public int frontID;
        public int requestID;
    }
}
