using System.Runtime.InteropServices;
using DorriVik.BravaTor;


namespace ElteRio.TradeApi
{
    /// <summary>
    /// Native layout with Pack = 1, so field order, types and SizeConst must match the native
    /// struct byte for byte. A string holds at most SizeConst-1 characters plus a terminator.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct KNTAvailableOpenVolume
    {
        /// <summary>
        /// 合约ID
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]//mulit-subaccount
        public string instrumentID;
        /// <summary>
        /// 套保标志
        /// </summary>
        public KNTHedgeFlag hedgeFlag;
        /// <summary>
        /// 多头可开手数
        /// </summary>
        public int buyOpenVolume;
        /// <summary>
        /// 空头可开手数
        /// </summary>
        public int sellOpenVolume;
    }
}
