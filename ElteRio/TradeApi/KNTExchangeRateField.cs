using System.Runtime.InteropServices;


namespace ElteRio.TradeApi
{
    /// <summary>
    /// Native layout: a conversion rate between two 3-character currency codes. For example, an
    /// amount of 100 at a rate of 7.0 gives 700 in the target currency.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct KNTExchangeRateField
    {
        /// <summary>
        /// 源币种代码
        /// 多个子账户可能存在 同名的境内和境外分户
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public string fromCurrencyID;
        /// <summary>
        /// 目标币种代码
        /// 多个子账户可能存在 同名的境内和境外分户
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public string toCurrencyID;
        /// <summary>
        /// 汇率系数：源币种 乘以汇率系数 得到目标币种
        /// </summary>
        public double exchangeRate;
    }
}
