using DorriVik.BravaTor;
using System;
using System.Runtime.InteropServices;

namespace ElteRio.TradeApi
{
    /// <summary>
    /// Native layout: position total per subaccount, instrument, side and hedge flag. Closable
    /// volume is split into today's and yesterday's parts.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct KNTPositionTotalField
    {
        /// <summary>
        /// 子账户
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]//mulit-subaccount
        public string subAccountID;
        /// <summary>
        /// 子账户名称
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]//mulit-subaccount
        public string subAccountName;
        /// <summary>
        /// 交易所
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]//mulit-subaccount
        public string exchangeName;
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
        /// 买卖方向。Gets or sets the value of field side.
        /// </summary>
        public KNTSide side;
        /// <summary>
        /// 套保标志
        /// </summary>
        public KNTHedgeFlag hedgeFlag;
        /// <summary>
        /// 昨日持仓
        /// </summary>
        public Int32 ydPosition;
        /// <summary>
        /// 今日持仓
        /// </summary>
        public Int32 tdPosition;
        /// <summary>
        /// 占用保证金
        /// </summary>
        public double useMargin;
        /// <summary>
        /// 持仓盈亏
        /// </summary>
        public double positionProfit;
        /// <summary>
        /// 逐笔浮动盈亏
        /// </summary>
        public double traitProfit;
        /// <summary>
        /// 可平手数
        /// </summary>
        public Int32 closableVolume;
        /// <summary>
        /// Prices for profit and loss, taken from the native side.
        /// </summary>
        public double lastPrice;
        public double openAvgPrice;
        public double avgPrice;
        /// <summary>
        /// Closable today and yesterday; some exchanges close them with different offset flags.
        /// </summary>
        public int tdClosableVolume;
        public int ydClosableVolume;
    }
}
