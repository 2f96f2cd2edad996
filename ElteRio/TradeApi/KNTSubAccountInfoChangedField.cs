/*
 * Fixed-layout record describing a sub-account: broker code, sub-account ID and name as inline
 * strings, then an account type.
 */
using System.Runtime.InteropServices;
using DorriVik.BravaTor;


namespace ElteRio.TradeApi
{
    /// <summary>
    /// Strings sit back to back at 11, 16 and 32 bytes with no padding, so accountType starts at
    /// offset 59.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct KNTSubAccountInfoChangedField
    {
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
    }
}
