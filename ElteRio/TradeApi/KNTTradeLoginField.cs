using System.Runtime.InteropServices;
using DorriVik.BravaTor;


namespace ElteRio.TradeApi
{
    /// <summary>
    /// Native layout: login reply. frontID and sessionID identify this session and match the fields
    /// on orders.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct KNTTradeLoginField
    {
        /// <summary>
        /// 交易日
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public string tradeDay;

        /// <summary>
        /// 登录时间
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public string loginTime;
        /// <summary>
        /// 经纪公司代码
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
        public string brokerID;
        /// <summary>
        /// 子账号
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string subAccountID;
        /// <summary>
        /// 子账户名称
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string subAccountName;
        /// <summary>
        /// 账户类型
        /// </summary>
        public KNTAccountType accountType;
        /// <summary>
        /// 交易服务的前置编号
        /// </summary>
        public int frontID;

        /// <summary>
        /// 交易前置的会话编号
        /// </summary>
        public int sessionID;

    }
}
