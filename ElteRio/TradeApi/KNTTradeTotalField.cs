using System;
using System.Runtime.InteropServices;
using DorriVik.BravaTor;


namespace ElteRio.TradeApi
{
    /// <summary>
    /// 成交统计结构
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct KNTTradeTotalField
    {

        /// <summary>
        /// 子账户ID
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]//mulit-subaccount
        public string subAccountID;
        /// <summary>
        /// 合约所属交易所
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public string exchangeID;
        /// <summary>
        /// 品种ID
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public string productID;
        /// <summary>
        /// 合约ID
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public string instrumentID;
        /// <summary>
        /// 买卖方向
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
        /// 均价
        /// </summary>
        public double avgPrice;
        /// <summary>
        /// 合约数量
        /// </summary>
        public Int32 volume;
        /// <summary>
        /// 手续费
        /// </summary>
        public double Commission;
    }
}
